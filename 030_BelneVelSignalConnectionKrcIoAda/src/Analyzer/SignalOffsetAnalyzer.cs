using Syritia.Components;
using Syritia.SignalConnection;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.AtomsServices.ExtensionMethods.DotNet;
using System;
using System.Collections.Generic;
using System.Linq;
using IecType = Syritia.SignalConnection.IecType;

namespace BelneVel.SignalConnection.KrcIoAdapter.Analyzer
{
    public class SignalOffsetAnalyzer : BelneVel.SignalConnection.Common.ISignalOffsetAnalyzer
    {
        private readonly ICommonResourceService2 resourcesService;

        public SignalOffsetAnalyzer(ICommonResourceService2 resourcesService)
        {
            this.resourcesService = resourcesService;
        }

        /// <summary>
        /// Checks if there are any offset errors for signals from same device.
        ///
        /// Signal offset analyze function checks if there is a proper offset value between each signals.
        /// Signals without proper offset configuration causes system to not work properly.
        /// </summary>
        /// <param name="fdtSignals">FDT signals connected directly to a KRC I/O bus device.</param>
        /// <param name="errorMessages">Output parameter with all analyzed signal offsets error messages</param>
        /// <returns>
        /// True   - all the signals have proper offsets
        /// False  - found signal offset problem
        /// </returns>
        public bool CheckSignalsOffsets(IEnumerable<IFieldbusSignal> fdtSignals, out List<string> errorMessages)
        {
            errorMessages = new List<string>();
            string wrongSignalAddress = resourcesService.GetString("KrcIoAdapter.WrongSignalAddress");

            // Sorting before grouping keeps each IOType group in ascending offset order, which the
            // neighbour comparison below and the start address in IsOverlappingAllowed rely on.
            var fdtSignalsOrderedByOffset = fdtSignals.OrderBy(s => s.Address.TotalBitOffset).ToList();
            // Zero or one signal cannot overlap anything.
            if (fdtSignalsOrderedByOffset.Count() <= 1) { return true; }

            bool fdtSignalOffsetCorrect = true;
            foreach (var signalsGroupedByIoType in fdtSignalsOrderedByOffset.GroupBy(s => s.IOType))
            {
                // A group of mixed data types that each tile the same range evenly is accepted as
                // a whole and skips the pairwise check.
                if (IsOverlappingAllowed(signalsGroupedByIoType)) { continue; }

                var firstSignal = signalsGroupedByIoType.First();
                long expectedOffset = firstSignal.Address.TotalBitOffset;
                int usedBitWidthOfPreviousSignal = firstSignal.UsedBitWidth;

                for (int i = 1; i < signalsGroupedByIoType.Count(); i++)
                {
                    var currentSignal = signalsGroupedByIoType.ItemAt(i);
                    long expectedNextOffsetChange = expectedOffset + usedBitWidthOfPreviousSignal;

                    long currentOffset = currentSignal.Address.TotalBitOffset;
                    // A signal overlaps when it starts at the previous signal's offset or before
                    // that signal's last used bit; e.g. previous at bit 16 with width 8 means the
                    // next must start at 24 or later.
                    if (currentOffset == expectedOffset || currentOffset < expectedNextOffsetChange)
                    {
                        fdtSignalOffsetCorrect = false;
                        var completeSignalName = string.Format("{0} {1}", currentSignal.DeviceName, currentSignal.Name).Trim();
                        // The format receives the signal's full name and the width of the signal
                        // it collides with.
                        errorMessages.Add(string.Format(wrongSignalAddress, completeSignalName, usedBitWidthOfPreviousSignal));
                    }

                    // The comparison always uses the immediately preceding signal, so a gap resets
                    // the expected range instead of being reported.
                    expectedOffset = currentOffset;
                    usedBitWidthOfPreviousSignal = currentSignal.UsedBitWidth;
                }
            }

            return fdtSignalOffsetCorrect;
        }

        #region Overlap check

        private static IEnumerable<long> GetExpectedOffsets(long startAddress, int usedBitWidth, long maxOffset)
        {
            var expectedOffsets = new List<long>();
            // For startAddress 0, width 8 and maxOffset 24 this yields 0, 8, 16, 24; a width of
            // zero would never advance the loop.
            for (long offset = startAddress; offset <= maxOffset; offset += usedBitWidth)
            {
                expectedOffsets.Add(offset);
            }
            return expectedOffsets;
        }

        /// <summary>
        /// Returns true only if the group has at least two data types and every type on its own
        /// covers startAddress to maxOffset in steps of its width with no gap or extra entry.
        /// </summary>
        private static bool IsOverlappingAllowed(IGrouping<IOType, IFieldbusSignal> signalsGroupedByIoType)
        {
            var baseSignal = signalsGroupedByIoType.First();
            var baseType = baseSignal.IOType;
            var startAddress = baseSignal.Address.TotalBitOffset;
            var maxOffset = signalsGroupedByIoType.Max(s => s.Address.TotalBitOffset);

            // Check that there are at least two different IecTypes in one group
            var distinctSignalDataTypes = signalsGroupedByIoType.Select(s => s.DataType).Distinct().ToList();
            if (distinctSignalDataTypes.Count() == 1) { return false; }

            // Check that Signals are evenly mapped on IO bus with the following rules:
            // 1. There are no overlaps and there are no gaps
            // 2. Each group has the same step between the signals.
            //   Step is count based on IecType property (each signal in group has the same DataType).
            foreach (var signalDataType in distinctSignalDataTypes)
            {
                // The width is taken from the first signal of each data type, so all signals of
                // one type are assumed to share it.
                int usedBitWidth = signalsGroupedByIoType.First(s => s.DataType == signalDataType).UsedBitWidth;
                var expectedOffsets = GetExpectedOffsets(startAddress, usedBitWidth, maxOffset);
                var actualOffsets = signalsGroupedByIoType.Where(s => s.IOType == baseType && s.DataType == signalDataType).Select(s => s.Address.TotalBitOffset);
                // Offsets will be compared by each element, so it is required to sort collection in ascending order
                var sortedOffsets = actualOffsets.OrderBy(o => o);
                if (!expectedOffsets.SequenceEqual(sortedOffsets)) { return false; }
            }
            return true;
        }

        #endregion Overlap check
    }
}
