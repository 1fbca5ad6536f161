/*
 * Decides whether the signals selected in a two-sided signal view may be grouped, connected one to
 * one, or split, and into how many parts. GetSplitCount reads both selections and the focused side
 * from the view service and picks a case by how many signals each side holds. Each case compares
 * bit widths from ConnectionHelper against a table of type sizes and a set of rejected totals.
 * Grouping also rejects signals that already have a connection, and connection assistants can veto
 * a single pair. Null means no answer for the current selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Syritia.SignalConnection;
using Syritia.SignalConnection.Controls;

namespace BelneVel.SignalConnection.Common
{
    /// <summary>
    ///     Signal connection for array with A-View
    /// </summary>
    internal class ArraySignalConnection
    {
        #region Fields

        /// <summary>
        /// Supplies the left and right selections and the focused side, read at call time, so every
        /// result follows the current view state.
        /// </summary>
        private readonly ISignalViewControlService signalViewService;
        /// <summary>
        /// Total bit widths that grouping and the one-to-many split reject: four 8-bit signals sum
        /// to 32 and are refused, while three sum to 24 and pass.
        /// </summary>
        private static readonly HashSet<int> OccupiedIecTypeSize = new HashSet<int> { 1, 8, 16, 32, 64 }; 

        /// <summary>
        /// Bit width per type, indexed by the integer value of IecType; an index past the end or an
        /// entry of 0 gives no split count.
        /// </summary>
        private static readonly int[] IecTypeSize = new int[]
        {
            0,
            1,

            8,
            16,
            32,
            64,

            8,
            16,
            32,
            64,

            32,
            64,

            32,
            32,

            32,
            64,

            0, 8, 16, 32, 64
        };

        /// <summary>
        /// GetSplitCount returns null when either the original or the split type is in this set.
        /// </summary>
        private static readonly HashSet<IecType> NoSupportedTypes = new HashSet<IecType>
        {
            IecType.STRING,
            IecType.LREAL,
            IecType.LTIME,
            IecType.ENUM,
            IecType.STRUCT
        };

        private readonly ISignalConnectionService connectionService;

        /// <summary>
        /// Asked in order by CanConnectSignals; the first one that refuses a pair decides the
        /// result.
        /// </summary>
        private readonly ReadOnlyCollection<IConnectionAssistant> assistantServices;

        #endregion

        #region Constructor

        internal ArraySignalConnection(
            ISignalViewControlService signalViewControlService,
            ISignalConnectionService signalConnectionService,
            ReadOnlyCollection<IConnectionAssistant> assistants)
        {
            this.signalViewService = signalViewControlService;
            this.connectionService = signalConnectionService;
            this.assistantServices = assistants;
        }

        #endregion

        #region Method

        /// <summary>
        /// Returns true or null, never false. True needs a selection that allows grouping, only
        /// original signals from the one provider name checked, no existing connection, one shared
        /// data type, one shared bit width, a width total outside the occupied sizes, and dataType
        /// UNKNOWN. An empty list yields null, as it has no unique data type.
        /// </summary>
        internal bool? CanGroupSignals(IEnumerable<ConnectableSignal> signals, IecType dataType)
        {
            List<ConnectableSignal> manySignals = signals.ToList();
            // Grouping is only offered while at most one signal is selected on each side of the
            // view, or signals are selected on one side only.
            if (!IsSignalConnecting())
            {
                return null;
            }

            if (manySignals.Any(x => ConnectionHelper.GetOriginalSignals(x).Any(y=>y.SignalProviderSystemName != "KrcIoAdapter")))
            {
                return null;
            }

            if (HasAnyConnection(manySignals))
            {
                return null;
            }

            if (!IsUniqueDataType(manySignals, out IecType uniqueType))
            {
                return null;
            }

            if (OccupiedIecTypeSize.Contains(manySignals.Sum(x => ConnectionHelper.GetBitWidth(x))))
            {
                return null;
            }

            // With dataType UNKNOWN and equal widths, this branch and the next return true
            // whatever the shared type is; any other dataType falls through to null.
            if (dataType == IecType.UNKNOWN
                && (uniqueType != IecType.UNKNOWN)
                && EqualsSignalsBitWidth(manySignals))
            {
                return true;
            }

            if (dataType == IecType.UNKNOWN
                && uniqueType == IecType.UNKNOWN
                && EqualsSignalsBitWidth(manySignals))
            {
                return true;
            }

            return null;
        }

        /// <summary>
        /// Cases are tested in order, so the 1:1 branch also takes 0:0, 1:0 and 0:1. The N:M branch
        /// is reached only when both sides hold more than one signal. A side with exactly one
        /// signal against a side with several goes to the 1:M or N:1 branch.
        /// </summary>
        internal int? GetSplitCount(IecType originalType, IecType splitType)
        {
            // Eliminate not unknown&iectype split configuration.
            if (originalType != IecType.UNKNOWN && splitType != IecType.UNKNOWN)
            {
                return null;
            }

            // Eliminate not supported type.
            if (NoSupportedTypes.Contains(originalType) || NoSupportedTypes.Contains(splitType))
            {
                return null;
            }

            var leftSignals = this.signalViewService.SelectedSignalsLeft;
            var rightSignals = this.signalViewService.SelectedSignalsRight;
            var leftSignalsCount = leftSignals.Count;
            var rightSignalsCount = rightSignals.Count;

            // 2. N:0
            if (leftSignalsCount > 1 && rightSignalsCount == 0)
            {
                return this.GetSplitCountManyToZeroRelation(leftSignals);
            }

            // 4. 0:N
            if (rightSignalsCount > 1 && leftSignalsCount == 0)
            {
                return this.GetSplitCountManyToZeroRelation(rightSignals);
            }

            // 5. 1:1
            if (leftSignalsCount <= 1 && rightSignalsCount <= 1)
            {
                ConnectableSignal sourceSignal = null;
                // The split type is used when given, otherwise the original type; the first check
                // guarantees at least one of them is UNKNOWN.
                IecType targetIecType = (splitType == IecType.UNKNOWN) ? originalType : splitType;

                // The signal to split comes from the focused side; with neither side focused it
                // stays null, and so does the result.
                if (this.signalViewService.FocusedConnectionControl == ConnectionControlEnum.Target)
                {
                    // Stays null if the focused side has no selected signal.
                    sourceSignal = rightSignals.FirstOrDefault();
                }

                if (this.signalViewService.FocusedConnectionControl == ConnectionControlEnum.Source)
                {
                    sourceSignal = leftSignals.FirstOrDefault();
                }

                return GetSplitCountOneToOneRelation(sourceSignal, targetIecType);
            }

            // 6. N:M
            if (leftSignalsCount > 1 && rightSignalsCount > 1)
            {
                return this.GetSplitCountManyToManyRelation(leftSignals, rightSignals);
            }

            // 7. 1:M
            if (leftSignalsCount == 1 && rightSignalsCount > 1)
            {
                // Example: one signal against three 8-bit signals gives 3; against four it gives
                // null, because their total of 32 is an occupied size.
                return GetSplitCountOneToManyRelation(leftSignals[0], rightSignals);
            }

            // 8. N:1
            if (rightSignalsCount == 1 && leftSignalsCount > 1)
            {
                return GetSplitCountOneToManyRelation(rightSignals[0], leftSignals);
            }


            // error
            return null;
        }

        /// <summary>
        /// Answers only for exactly one signal on each side; null lists or other counts give null.
        /// Each assistant is asked first with a fresh message collection, and any refusal returns
        /// false. After that only a pair of UNKNOWN signals gets an answer: true for widths 16 and
        /// 16, false for 16 and 32. Typed pairs get null.
        /// </summary>
        internal bool? CanConnectSignals(IList<ConnectableSignal> source, IList<ConnectableSignal> destination)
        {
            if(source != null
                && destination != null
                && source.Count() == 1 
                && destination.Count() == 1)
            {

                var singleSource = source.First();
                var singleDestination = destination.First();
                var readOnlySource = new ReadOnlyCollection<ConnectableSignal>(source);
                var readOnlyDestination = new ReadOnlyCollection<ConnectableSignal>(destination);

                foreach (var asssistant in assistantServices)
                {
                    bool result = asssistant.CanConnect(readOnlySource, readOnlyDestination, new StringCollection());
                    if (!result)
                    {
                        return false;
                    }
                }

                if (singleSource.DataType == IecType.UNKNOWN && singleDestination.DataType == IecType.UNKNOWN)
                {
                    return (ConnectionHelper.GetBitWidth(singleSource) == ConnectionHelper.GetBitWidth(singleDestination));
                }
            }
            return null;
        }

        /// <summary>
        /// A missing source gives null and two UNKNOWN types give 1; any other pair is sized by the
        /// bit-width table.
        /// </summary>
        private static int? GetSplitCountOneToOneRelation(ConnectableSignal sourceSignal, IecType targetIecType)
        {
            if (sourceSignal == null)
            {
                return null;
            }

            if (sourceSignal.DataType == IecType.UNKNOWN && targetIecType == IecType.UNKNOWN)
            {
                return GetSplitCountUnknownToUnknown();
            }

            return GetSplitCountUnknownToIecType(sourceSignal, targetIecType);
        }
        
        #endregion

        #region Function

        /// <summary>
        /// True when all widths match, as 8, 8, 8; false for 8, 16, and false for an empty
        /// sequence, whose distinct count is 0.
        /// </summary>
        private static bool EqualsSignalsBitWidth(IEnumerable<ConnectableSignal> manySignals)
        {
            return manySignals.Select(x => ConnectionHelper.GetBitWidth(x)).ToList().Distinct().Count() == 1;
        }

        /// <summary>
        /// Divides the signal's bit width by the table size of the target type. A 32-bit signal
        /// with an entry of 8 gives 4; a 36-bit signal gives null, since 36 is no multiple of 8. An
        /// index beyond the table or an entry of 0 also gives null, which avoids dividing by zero.
        /// </summary>
        private static int? GetSplitCountUnknownToIecType(ConnectableSignal unknownSignal, IecType iecType)
        {
            if (IecTypeSize.Count() <= (int)iecType)
            {
                return null;
            }

            int width = ConnectionHelper.GetBitWidth(unknownSignal);
            int typeSize = IecTypeSize[(int)iecType];

            if (typeSize == 0)
            {
                return null;
            }

            if (width % typeSize == 0)
            {
                return width / typeSize;
            }

            return null;
        }

        /// <summary>
        /// True only for exactly one distinct type; for an empty sequence uniqueType holds the enum
        /// default.
        /// </summary>
        private static bool IsUniqueDataType(IEnumerable<ConnectableSignal> manySignals, out IecType uniqueType)
        {
            var types = manySignals.Select(signal => signal.DataType).Distinct().ToList();
            bool result = types.Count() == 1;
            uniqueType = types.FirstOrDefault();
            return result;
        }

        private static int GetSplitCountUnknownToUnknown()
        {
            return 1;
        }

        private static int? GetSplitCountOneToManyRelation(ConnectableSignal oneSignal, IList<ConnectableSignal> manySignals)
        {
            if (EqualsSignalsBitWidth(manySignals)
                && !OccupiedIecTypeSize.Contains(manySignals.Sum(x => ConnectionHelper.GetBitWidth(x))))
            {
                return manySignals.Count();
            }

            return null;
        }

        /// <summary>
        /// Both sides need uniform widths and equal totals, and the count comes from the focused
        /// side. Example: left 4×8 = 32 and right 2×16 = 32 give 4 with Source focused, 2 with
        /// Target focused, and null with no focus.
        /// </summary>
        private int? GetSplitCountManyToManyRelation(ICollection<ConnectableSignal> manySignalsLeft, IList<ConnectableSignal> manySignalsRight)
        {
            if (EqualsSignalsBitWidth(manySignalsLeft) 
                && EqualsSignalsBitWidth(manySignalsRight))
            {
                var leftSum = manySignalsLeft.Select(x => ConnectionHelper.GetBitWidth(x)).Sum();
                var rightSum = manySignalsRight.Select(x => ConnectionHelper.GetBitWidth(x)).Sum();
                if (leftSum == rightSum)
                {
                    if (this.signalViewService.FocusedConnectionControl == ConnectionControlEnum.Source)
                    {
                        return manySignalsLeft.Count();
                    }

                    if (this.signalViewService.FocusedConnectionControl == ConnectionControlEnum.Target)
                    {
                        return manySignalsRight.Count();
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Example: left 2 with right 0 passes; left 2 with right 1 fails the first clause, since
        /// neither left ≤ 1 nor right = 0 holds.
        /// </summary>
        private bool IsSignalConnecting()
        {
            // A null selection counts the same as an empty one; one side may hold several signals
            // while the other holds none.
            return
                (this.signalViewService.SelectedSignalsLeft == null || this.signalViewService.SelectedSignalsLeft.Count <= 1 || this.signalViewService.SelectedSignalsRight == null || this.signalViewService.SelectedSignalsRight.Count == 0) &&
                (this.signalViewService.SelectedSignalsRight == null || this.signalViewService.SelectedSignalsRight.Count <= 1 || this.signalViewService.SelectedSignalsLeft == null || this.signalViewService.SelectedSignalsLeft.Count == 0);
        }

        private int? GetSplitCountManyToZeroRelation(IList<ConnectableSignal> manySignals)
        {
            // The other side holds no signal here, which IsSignalConnecting accepts, so the group
            // checks of CanGroupSignals decide the count.
            var groupSignalResult = this.CanGroupSignals(manySignals, IecType.UNKNOWN);
            if (groupSignalResult.HasValue && groupSignalResult.Value)
            {
                return manySignals.Count();;
            }

            return null;
        }

        /// <summary>
        /// Stops at the first signal with any connection; a null connection list counts as none,
        /// and an empty sequence gives false.
        /// </summary>
        private bool HasAnyConnection(IEnumerable<ConnectableSignal> signals)
        {
            foreach (ConnectableSignal signal in signals)
            {
                var connections = this.connectionService.Connections.GetConnections(signal);
                if (connections != null && connections.Count > 0)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion
    }
}
