using System;
using System.Diagnostics;
using System.Globalization;
using BelneVel.Diff.ContextMerge.Files.Comparer;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;
using BelneVel.FieldbusMerge.ModelConnections;

namespace BelneVel.FieldbusMerge
{
    /// <summary>
    /// Beinhaltet die Informationen des Signal und die des dazugehörigen Zielgerätes.
    /// </summary>
    [DebuggerDisplay("{DisplayDebugText}")]
    public class ConnectionDestinationDescription<T> where T : ISignal
    {
        /// <summary>
        /// Called with the signal and a flag: true when building the source side of the text, false
        /// for the target side. Its result is appended right after each display name.
        /// </summary>
        private readonly Func<T, bool, string> getKrcDifferenceInformation;

        public ConnectionDestinationDescription(T source, T target, Func<T, bool, string> getKrcDifferenceInformation)
        {
            this.getKrcDifferenceInformation = getKrcDifferenceInformation;

            Source = source;
            Target = target;
        }

        public string DisplayDebugText => $"{Source.DisplayName} -> {Target.DisplayName}";

        public string FdtDeviceName => Target.FdtDeviceName;

        /// <summary>
        /// Signalinformation zur Source
        /// </summary>
        public T Source { get; }

        /// <summary>
        /// Signalinformation zum Target
        /// </summary>
        public T Target { get; }

        /// <summary>
        /// Get the connection information, displayname from the resource together with a marker keyword "base" or "customer"
        /// </summary>
        /// <param name="langTextMergerService">langtext merger to get ths source part of the description</param>
        public string GetSourceDisplayText(ISignalResourcesMerger<T> langTextMergerService)
        {
            // Resource texts are selected by the three-letter language code of the current UI
            // culture.
            var cultureInfo = CultureInfo.CurrentUICulture.ThreeLetterISOLanguageName;

            // Without a merger, the plain DisplayName of each signal is used instead of the
            // resource text.
            if (langTextMergerService != null)
            {
                var sourceRes = langTextMergerService.GetSourceDisplayName(Source);
                var targetRes = langTextMergerService.GetSourceDisplayName(Target);

                // Both Source and Target are resolved through GetSourceDisplayName. Only the
                // merger side changes between this method and GetTargetDisplayText.
                return $"{sourceRes.GetText(cultureInfo)}{getKrcDifferenceInformation(Source, true)} -> {targetRes.GetText(cultureInfo)}{getKrcDifferenceInformation(Target, true)}";
            }

            return $"{Source.DisplayName}{getKrcDifferenceInformation(Source, true)} -> {Target.DisplayName}{getKrcDifferenceInformation(Target, true)}";
        }

        /// <summary>
        /// Get the connection information, displayname from the resource together with a marker keyword "base" or "customer"
        /// </summary>
        /// <param name="langTextMergerService">langtext merger to get ths target part of the description</param>
        public string GetTargetDisplayText(ISignalResourcesMerger<T> langTextMergerService)
        {
            var cultureInfo = CultureInfo.CurrentUICulture.ThreeLetterISOLanguageName;

            if (langTextMergerService != null)
            {
                var sourceRes = langTextMergerService.GetTargetDisplayName(Source);
                var targetRes = langTextMergerService.GetTargetDisplayName(Target);

                return $"{sourceRes.GetText(cultureInfo)}{getKrcDifferenceInformation(Source, false)} -> {targetRes.GetText(cultureInfo)}{getKrcDifferenceInformation(Target, false)}";
            }

            return $"{Source.DisplayName}{getKrcDifferenceInformation(Source, false)} -> {Target.DisplayName}{getKrcDifferenceInformation(Target, false)}";
        }
    }

    /// <summary>
    /// Item1 and Item2 are the two sides of one connection line. Either can be null when the line
    /// exists on one side only. Item3 is the kind of difference.
    /// </summary>
    [DebuggerDisplay("{Item3} : {Item1.DisplayDebugText} -> {Item2.DisplayDebugText}")]
    public class ConnectionDiffLine<T> : Tuple<ConnectionDestinationDescription<T>, ConnectionDestinationDescription<T>, TextLineDiffType>
        where T : ISignal
    {
        public ConnectionDiffLine(ConnectionDestinationDescription<T> item1, ConnectionDestinationDescription<T> item2, TextLineDiffType item3)
            : base(item1, item2, item3)
        {
        }
    }
}
