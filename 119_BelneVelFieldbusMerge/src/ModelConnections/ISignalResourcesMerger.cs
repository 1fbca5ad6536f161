namespace BelneVel.FieldbusMerge.ModelConnections
{
    using System.Collections.Generic;

    using BelneVel.Atoms.Device;
    using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

    /// <summary>
    ///     Provides information about source, target and device names , resource informations above for spesific merge
    ///     provider.
    /// </summary>
    /// <typeparam name="T">where T is type of ISignal</typeparam>
    /// <seealso cref="BelneVel.FieldbusMerge.ModelConnections.ISignalInformationMergerProvider" />
    public interface ISignalResourcesMerger<in T> : ISignalInformationMergerProvider where T : ISignal
    {
        /// <summary>
        /// When true, the language text of a signal is shown in the comparison view.
        /// </summary>
        bool ShowLangText { get; }

        /// <summary>
        /// When true, a differing language text counts as a difference and sets LangText in the
        /// comparer result.
        /// </summary>
        bool UseLangTextInCompare { get; }

        /// <summary>
        ///     Generates the source properties information.
        /// </summary>
        /// <param name="signal">The signal.</param>
        /// <param name="comparerResult">The comparer result.</param>
        string GenerateSourcePropertiesInformation(T signal, FieldBusConnectionsComparerResult comparerResult);

        /// <summary>
        ///     Generates the target properties information.
        /// </summary>
        /// <param name="signal">The signal.</param>
        /// <param name="comparerResult">The comparer result.</param>
        string GenerateTargetPropertiesInformation(T signal, FieldBusConnectionsComparerResult comparerResult);

        /// <summary>
        ///     Gets the source display name.
        /// </summary>
        /// <param name="signal">The signal.</param>
        SignalLanguageText GetSourceDisplayName(T signal);

        /// <summary>
        /// Resource entry holding the source signal's texts, used as the input to MergeResources.
        /// </summary>
        IResourceListElement GetSourceResourceElement(T signal);

        /// <summary>
        ///     Gets the target display name.
        /// </summary>
        /// <param name="signal">The signal.</param>
        SignalLanguageText GetTargetDisplayName(T signal);

        /// <summary>
        /// Resource entry holding the target signal's texts, written by MergeResources.
        /// </summary>
        IResourceListElement GetTargetResourceElement(T signal);

        /// <summary>
        ///     Has the same information.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="source">The source.</param>
        FieldBusConnectionsComparerResult HasSameInformation(T target, T source);

        /// <summary>
        ///     Merges the language text input from source decision dictionary to target.
        /// </summary>
        /// <param name="sourceInfo">The source info.</param>
        /// <param name="targetInfo">The target info.</param>
        bool MergeResources(Dictionary<string, IResourceListElement> sourceInfo, Dictionary<string, IResourceListElement> targetInfo);
    }
}
