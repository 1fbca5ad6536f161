/*
 * Tree of named signal groups, where each group composes its own child groups and signal
 * declarations.
 */
using Syritia.ObjectStore.DomainObjects;
using System.ComponentModel;
using System.Drawing.Design;

namespace BelneVel.Atoms.Device
{
    /// <summary>
    /// Gibt explizit gruppierte KONSTANTE Signaldefinitionen an
    /// </summary>
    public interface ISignalsGroup : INamedDomainObject
    {
        /// <summary>
        /// Recursive composition: child groups are themselves signal groups, so signals can be
        /// nested to any depth.
        /// </summary>
        [Composition(), Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        IDomainObjectList<ISignalsGroup> SignalGroups { get; }

        [Composition(), Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        IDomainObjectList<ISignalDeclaration> Signals { get; }
    }
}
