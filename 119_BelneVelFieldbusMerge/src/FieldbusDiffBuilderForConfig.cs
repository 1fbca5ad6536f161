/*
 * Builds a grouped, filtered list of fieldbus connection differences for display.
 * OnBuildDifferences passes both connection lists to a connection analyzer and walks the groups it
 * returns. It keeps the lines whose diff type passes the filter and turns each one into a numbered
 * row. A header row naming the source and target devices comes before each group that kept at
 * least one line. The rows, the number of real differences and the total row count are stored on
 * the base class.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BelneVel.FieldbusMerge.Utils;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;
using BelneVel.Diff.ContextMerge.Files.Comparer;
using BelneVel.FieldbusMerge.ModelConnections;

namespace BelneVel.FieldbusMerge
{
    /// <summary>
    /// Führt einen Dateivergleich auf Knickarm Ebene durch.
    /// </summary>
    public class FieldbusDiffBuilderForConfig<T> : DiffBuilderBase<IConnection<T>>
        where T : ISignal
    {
        /// <summary>
        /// Decides, by each line's diff type, which connection lines are listed. A rejected line
        /// adds no row and does not add to the difference count.
        /// </summary>
        private readonly Predicate<TextLineDiffType> filter;
        private readonly Predicate<T> isLeftBaseSignal;
        private readonly Predicate<T> isRightBaseSignal;
        private readonly ISignalResourceProvider<T> signalResourceProvider;

        public FieldbusDiffBuilderForConfig(Predicate<T> isLeftBaseSignal, Predicate<T> isRightBaseSignal, ISignalResourceProvider<T> signalResourceProvider, Predicate<TextLineDiffType> filter)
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

            // Each group's Value is a sequence of connection diff lines. Item1 or Item2 may be
            // null, and the description helpers turn a null into an empty cell.
            var lDiffLines = connectionAnalyzer.Compare(leftLines, rightLines);

            var descriptions = new ObservableCollection<DiffDescription>();
            // counter numbers only the connection rows and keeps running across groups. Header
            // rows always get index 0.
            var counter = 0;
            var diffCount = 0;
            foreach (var item in lDiffLines)
            {
                var partialDescriptions = new ObservableCollection<DiffDescription>();

                foreach (var connectionDiffLine in item.Value.Where(x => filter(x.Item3)))
                {
                    // Only Changed, RightOnly and LeftOnly count as differences. Identical lines
                    // that pass the filter add a row but do not raise DiffCount.
                    if (connectionDiffLine.Item3 == TextLineDiffType.Changed || connectionDiffLine.Item3 == TextLineDiffType.RightOnly || connectionDiffLine.Item3 == TextLineDiffType.LeftOnly)
                        diffCount++;

                    // The left column shows Item1 through its target display text, and the right
                    // column shows Item2 through its source display text.
                    partialDescriptions.Add(new DiffDescription(
                        counter++,
                        connectionDiffLine.Item3,
                        new List<string> {GetTargetSignalDescription(connectionDiffLine.Item1)},
                        new List<string> {GetSourceSignalDescription(connectionDiffLine.Item2)}));
                }

                if (partialDescriptions.Any())
                {
                    // This is reached only when the group kept a line, so FirstOrDefault returns a
                    // line. The name comes from the group's first line even if the filter rejected
                    // that line.
                    var signalDeviceName = GetSignalDeviceGroupName(item.Value.FirstOrDefault());

                    // The header is marked Identical and shows the same text on both sides.
                    // Example: a group with Identical, Changed and LeftOnly lines, under a filter
                    // that accepts all three, gives one header and three rows. It adds 2 to
                    // DiffCount and 4 to TotalLines.
                    descriptions.Add(new DiffDescription(0, TextLineDiffType.Identical, new List<string> { signalDeviceName }, new List<string> { signalDeviceName }));

                    foreach (var diffDescription in partialDescriptions)
                        descriptions.Add(diffDescription);
                }
            }

            // Ergebnis speichern
            Differences = descriptions;
            DiffCount = diffCount;
            TotalLines = descriptions.Count;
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
            // A null description gives an empty cell. Otherwise the text is indented by a fixed
            // run of spaces. SignalResourcesMerger may be null, in which case the plain display
            // names are used.
            return connectionDestination != null ? $"         {connectionDestination.GetSourceDisplayText(signalResourceProvider.SignalResourcesMerger)}" : string.Empty;
        }

        string GetTargetSignalDescription(ConnectionDestinationDescription<T> connectionDestination)
        {
            return connectionDestination != null ? $"         {connectionDestination.GetTargetDisplayText(signalResourceProvider.SignalResourcesMerger)}" : string.Empty;
        }
        #endregion
    }
}
