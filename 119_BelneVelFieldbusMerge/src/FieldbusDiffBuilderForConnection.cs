/*
 * Builds a grouped list of fieldbus connection differences and filters it by
 * DifferenceInformationType. OnBuildDifferences compares both connection lists through a
 * connection analyzer. Each line's TextLineDiffType goes through GetTextLineDiffType before the
 * filter is asked, and each kept line becomes a numbered row. Every group that keeps a line gets a
 * header row naming its source and target devices first. The rows, the difference count and the
 * total row count are stored on the base class.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.Diff.ContextMerge.Files.Comparer;
using BelneVel.FieldbusMerge.ModelConnections;
using BelneVel.FieldbusMerge.Utils;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.FieldbusMerge
{
    /// <summary>
    /// Führt einen Dateivergleich auf Knickarm Ebene durch.
    /// </summary>
    public class FieldbusDiffBuilderForConnection<T> : DiffBuilderBase<IConnection<T>>
        where T : ISignal
    {
        /// <summary>
        /// The filter receives the mapped type, so Identical lines pass only if it accepts Unknown.
        /// </summary>
        private readonly Predicate<DifferenceInformationType> filter;
        private readonly Predicate<T> isLeftBaseSignal;
        private readonly Predicate<T> isRightBaseSignal;
        private readonly ISignalResourceProvider<T> signalResourceProvider;

        public FieldbusDiffBuilderForConnection(Predicate<T> isLeftBaseSignal, Predicate<T> isRightBaseSignal, ISignalResourceProvider<T> signalResourceProvider, Predicate<DifferenceInformationType> filter)
        {
            this.isLeftBaseSignal = isLeftBaseSignal;
            this.isRightBaseSignal = isRightBaseSignal;
            this.signalResourceProvider = signalResourceProvider;

            this.filter = filter;
        }

        /// <inheritdoc/>
        public override bool HasDifferences(IList<IConnection<T>> leftLines, IList<IConnection<T>> rightLines)
        {
            // Bei Feldbus ist immer was anders
            return true;
        }

        /// <inheritdoc/>
        protected override void OnBuildDifferences(IList<IConnection<T>> leftLines, IList<IConnection<T>> rightLines)
        {
            // Hier erfolgt der eigentliche Konfigurationsvergleich
            var connectionAnalyzer = new FieldBusConnectionAnalyzer<T>(new ConnectionInformationProvider<T>(signalResourceProvider, isLeftBaseSignal, isRightBaseSignal));

            var lDiffLines = connectionAnalyzer.Compare(leftLines, rightLines);

            var descriptions = new ObservableCollection<DiffDescription>();
            // counter numbers only the connection rows across all groups. Header rows get index 0.
            var counter = 0;
            var diffCount = 0;
            foreach (var item in lDiffLines)
            {
                var partialDescriptions = new ObservableCollection<DiffDescription>();

                // Example: a filter that accepts only Added keeps just the RightOnly lines. A
                // group with one RightOnly and two Identical lines then yields a header and one
                // row.
                foreach (var connectionDiffLine in item.Value.Where(x => filter(GetTextLineDiffType(x.Item3))))
                {
                    // The count tests the original TextLineDiffType, not the mapped one, so every
                    // kept Changed, RightOnly or LeftOnly line adds one.
                    if (connectionDiffLine.Item3 == TextLineDiffType.Changed || connectionDiffLine.Item3 == TextLineDiffType.RightOnly || connectionDiffLine.Item3 == TextLineDiffType.LeftOnly)
                        diffCount++;

                    // Item1 fills the left column through its target display text, and Item2 fills
                    // the right column through its source display text.
                    partialDescriptions.Add(new DiffDescription(
                        counter++,
                        connectionDiffLine.Item3,
                        new List<string> {GetTargetSignalDescription(connectionDiffLine.Item1)},
                        new List<string> {GetSourceSignalDescription(connectionDiffLine.Item2)}));
                }

                if (partialDescriptions.Any())
                {
                    // Only reached when the group kept a line, so FirstOrDefault yields a line.
                    // The name is taken from the group's first line even if the filter rejected
                    // it.
                    var signalDeviceName = GetSignalDeviceGroupName(item.Value.FirstOrDefault());

                    // The header row uses index 0, type Identical and the device pair on both
                    // sides.
                    descriptions.Add(new DiffDescription(0,
                        TextLineDiffType.Identical, new List<string> { signalDeviceName }, new List<string> { signalDeviceName }));

                    foreach (var diffDescription in partialDescriptions)
                        descriptions.Add(diffDescription);
                }
            }

            // Ergebnis speichern
            Differences = descriptions;
            DiffCount = diffCount;
            // The total includes header rows as well as connection rows.
            TotalLines = descriptions.Count;
        }

        private DifferenceInformationType GetTextLineDiffType(TextLineDiffType diffType)
        {
            // Identical, Unknown and any value not listed all map to Unknown, so the filter cannot
            // tell them apart. RightOnly, LeftOnly and Changed map to Added, Removed and Modified.
            switch (diffType)
            {
                case TextLineDiffType.Unknown:
                    return DifferenceInformationType.Unknown;
                case TextLineDiffType.Identical:
                    return DifferenceInformationType.Unknown;
                case TextLineDiffType.RightOnly:
                    return DifferenceInformationType.Added;
                case TextLineDiffType.LeftOnly:
                    return DifferenceInformationType.Removed;
                case TextLineDiffType.Changed:
                    return DifferenceInformationType.Modified;
                default:
                    return DifferenceInformationType.Unknown;
            }
        }

        private string GetSignalDeviceGroupName(ConnectionDiffLine<T> connectionDiffLine)
        {
            // Uses the left description and falls back to the right one when the left is null.
            return GetSignalDeviceGroupName(connectionDiffLine.Item1 ?? connectionDiffLine.Item2);
        }

        private string GetSignalDeviceGroupName(ConnectionDestinationDescription<T> connectionDestinationDescription)
        {
            return $"{signalResourceProvider.GetSignalDeviceName(connectionDestinationDescription.Source)} -> {signalResourceProvider.GetSignalDeviceName(connectionDestinationDescription.Target)}";
        }

        #region Signalinformation erstellen

        string GetSourceSignalDescription(ConnectionDestinationDescription<T> connectionDestination)
        {
            // A null description gives an empty cell. Otherwise the display text is indented by a
            // fixed run of spaces and uses plain display names when SignalResourcesMerger is null.
            return connectionDestination != null ? $"         {connectionDestination.GetSourceDisplayText(signalResourceProvider.SignalResourcesMerger)}" : string.Empty;
        }

        string GetTargetSignalDescription(ConnectionDestinationDescription<T> connectionDestination)
        {
            return connectionDestination != null ? $"         {connectionDestination.GetTargetDisplayText(signalResourceProvider.SignalResourcesMerger)}" : string.Empty;
        }
        #endregion
    }
}
