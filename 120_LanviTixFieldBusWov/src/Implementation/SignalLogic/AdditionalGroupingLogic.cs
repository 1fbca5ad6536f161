/*
 * Matches source signals against destination signals by position and, where the data types differ,
 * looks for a run of consecutive signals on one side that the signal connection service can group
 * into the data type of the other side's current signal. Each accepted run is recorded as a
 * SignalPair whose source name is the run's first display name plus "#G". GroupSignals turns
 * project signals into their original connectable signals, computes these pairs, and then uses
 * them to rebuild the left list with grouped signals, or the right list if the left side yields no
 * group.
 */
namespace LanviTix.FieldBus.Wov.Implementation.SignalLogic
{
    using System.Collections.Generic;
    using System.Linq;
    using Syritia.SignalConnection;
    using LanviTix.FieldBus.Interfaces;
    using LanviTix.FieldBus.Wov.Interfaces;
    internal class AdditionalGroupingLogic
    {
        private readonly ISignalConnectionService signalConnectionService;

        public AdditionalGroupingLogic(ISignalConnectionService signalConnectionService)
        {
            this.signalConnectionService = signalConnectionService;
        }

        /// <summary>
        /// Works on copies of both sequences, so the caller's collections are never consumed; the
        /// result holds only the pairs where grouping was accepted.
        /// </summary>
        public IList<SignalPair> GetGroupedSignalPairs(IEnumerable<ConnectableSignal> source, IEnumerable<ConnectableSignal> destination)
        {
            IList<SignalPair> result = new List<SignalPair>();

            IList<ConnectableSignal> loopSource = new List<ConnectableSignal>(source);
            IList<ConnectableSignal> loopDestination = new List<ConnectableSignal>(destination);

            // Ends when either side runs out, or through the break below, so any signals still
            // left stay unpaired.
            while (loopSource.Count != 0 && loopDestination.Count != 0)
            {
                //Check Datatype
                if (loopSource[0].DataType == loopDestination[0].DataType)
                {
                    loopSource.RemoveAt(0);
                    loopDestination.RemoveAt(0);
                }
                else
                {
                    // First tries to group several source signals into the destination head's
                    // type, then the reverse, grouping several destination signals into the source
                    // head's type; in that case the pair's source name comes from the destination
                    // side.
                    if (!GetSignalPairs(loopDestination, loopSource, result))
                    {
                        if (!GetSignalPairs(loopSource, loopDestination, result))
                        {
                            // Neither direction consumed anything, so the heads would never
                            // change; stopping here prevents an endless loop.
                            break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Only one side is ever replaced by grouped signals; the other keeps its plain converted
        /// signals.
        /// </summary>
        public void GroupSignals(IEnumerable<ISignal> signalsLeft, IEnumerable<ISignal> signalsRight, out List<ConnectableSignal> connectableSignalsLeft, out List<ConnectableSignal> connectableSignalsRight)
        {
            connectableSignalsLeft = ConvertFromSignalToConnectableSignal(signalsLeft).ToList();
            connectableSignalsRight = ConvertFromSignalToConnectableSignal(signalsRight).ToList();

            var groupedSignalPairs = GetGroupedSignalPairs(connectableSignalsLeft, connectableSignalsRight);

            if (groupedSignalPairs.Any())
            {
                // If the left side grouped, the method returns early, so the right side is not
                // tried.
                if (TryGroupSignals(groupedSignalPairs, connectableSignalsLeft, out var groupedConnectableSignalsLeft))
                {
                    connectableSignalsLeft = groupedConnectableSignalsLeft;
                    return;
                }

                if (TryGroupSignals(groupedSignalPairs, connectableSignalsRight, out var groupedConnectableSignalsRight))
                {
                    connectableSignalsRight = groupedConnectableSignalsRight;
                }
            }
        }

        /// <summary>
        /// The grouped list holds only the signals built from pairs, not the ungrouped signals
        /// between or after them; the result is false when no pair produced a group.
        /// </summary>
        public bool TryGroupSignals(IList<SignalPair> paars, IList<ConnectableSignal> connectableSignals, out List<ConnectableSignal> groupedSignals)
        {
            groupedSignals = new List<ConnectableSignal>();
            if (!paars.Any())
            {
                return false;
            }
            int loopCounter = 0;
            foreach (var signalPair in paars)
            {
                // startIndex is relative to the skipped part, hence added to loopCounter; if the
                // pair's "#G" name is not found, the position stays where the last group ended.
                var startIndex = connectableSignals.Skip(loopCounter).ToList().FindIndex(x => x.DisplayName + "#G" == signalPair.DisplayNameSource);
                if (startIndex >= 0)
                {
                    loopCounter = loopCounter + startIndex;
                }

                // The split count is measured against the type of the signal the group starts at.
                var splitCount = loopCounter < connectableSignals.Count ? this.signalConnectionService.GetSplitCount(signalPair.DataTypeDestination, connectableSignals[loopCounter].DataType) : 0;
                // A zero split count, also used when loopCounter is past the end, skips this pair
                // without moving forward. Example: list [A,B,C,D,E], pair "A#G", split count 4
                // gives one group of A to D, and loopCounter becomes 4.
                if (splitCount > 0)
                {
                    var groupedSignal = this.signalConnectionService.GroupSignals(connectableSignals.Skip(loopCounter).Take(splitCount), signalPair.DataTypeDestination);
                    groupedSignals.Add(groupedSignal);
                    loopCounter = loopCounter + splitCount;
                }
            }

            return groupedSignals.Any();
        }

        private static IEnumerable<ConnectableSignal> ConvertFromSignalToConnectableSignal(IEnumerable<ISignal> signals)
        {
            // Materialised because the sequence is read twice, once by Any and once by OfType.
            var groupHelpSignalSource = signals.ToList();
            if (groupHelpSignalSource.Any(x => x is IProjectSignal))
            {
                // Signals that are not project signals are dropped; if none are project signals,
                // the result is empty.
                return groupHelpSignalSource.OfType<IProjectSignal>().Select(x => x.OriginalSignal);
            }
            else
            {
                return Enumerable.Empty<ConnectableSignal>();
            }
        }

        private bool GetSignalPairs(IList<ConnectableSignal> loopDestination, IList<ConnectableSignal> loopSource, IList<SignalPair> signalPairs)
        {
            // Asks how many signals from the second list fit the first list's head type; 0 means
            // no grouping is possible.
            var splitCount = this.signalConnectionService.GetSplitCount(loopDestination[0].DataType, loopSource[0].DataType);
            // If too few signals remain, nothing is removed and false lets the caller try the
            // other direction.
            if (splitCount > 0 && loopSource.Count >= splitCount)
            {
                IList<ConnectableSignal> signalsToGroup = new List<ConnectableSignal>();
                for (int i = 0; i < splitCount; i++)
                {
                    signalsToGroup.Add(loopSource[i]);
                }

                if (this.signalConnectionService.CanGroupSignals(signalsToGroup, loopDestination[0].DataType))
                {
                    var res = new SignalPair();
                    // The "#G" suffix is what TryGroupSignals searches for to find where a group
                    // starts.
                    res.DisplayNameSource = loopSource[0].DisplayName + "#G";
                    // Both data types are set to the destination head's type, the type the run
                    // would be grouped into.
                    res.DataTypeSource = loopDestination[0].DataType;
                    res.DisplayNameDestination = loopDestination[0].DisplayName;
                    res.DataTypeDestination = loopDestination[0].DataType;
                    signalPairs.Add(res);
                }

                // The run and the destination head are removed even when CanGroupSignals refused,
                // so the loop still moves forward after a refused run.
                for (int i = 0; i < splitCount; i++)
                {
                    loopSource.RemoveAt(0);
                }

                loopDestination.RemoveAt(0);

                return true;
            }

            return false;
        }
    }
}
