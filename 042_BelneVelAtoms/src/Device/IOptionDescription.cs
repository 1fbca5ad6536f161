/*
 * Declares a controller option or feature: an identifier, usage counts, a minimum version, and
 * owned lists of signal groups, required options, dependencies and files. Required options are
 * themselves IOptionDescription objects held by composition, so options can nest as owned copies
 * rather than references.
 */
namespace BelneVel.Atoms.Device
{
    using Syritia.ObjectStore.DomainObjects;
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;

    public interface IOptionDescription : INamedDomainModule, IDomainModule, IDomainObject, INamedDomainObject, INotifyPropertyChanged
    {
        [Persistent]
        string Identifier { get; set; }
        [Persistent]
        int NrOfUssages { get; set; }
        [Persistent]
        int MaxNrOfUssages { get; set; }
        /// <summary>
        /// This is a System.Version, so it keeps separate major, minor, build and revision parts
        /// instead of one string.
        /// </summary>
        [Persistent]
        Version MinVersion { get; set; }

        [Composition, Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        IDomainObjectList<ISignalsGroup> Signals { get; }

        [Composition, Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        IDomainObjectList<IOptionDescription> RequiredOptions { get; }

        [Composition, Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        IDomainObjectList<IDependencyDescription> AllDependencies { get; }

        /// <summary>
        /// Files holds inline IBlobFile contents, while ExternalFiles holds IExternalFile entries
        /// with archive paths and manifests.
        /// </summary>
        [Composition]
        IDomainObjectList<IBlobFile> Files { get; }

        [Composition]
        IDomainObjectList<IExternalFile> ExternalFiles { get; }
    }
}
