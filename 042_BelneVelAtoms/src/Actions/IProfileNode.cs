/*
 * Declares one node of a parameter profile, with a distance, an expression string, a link to a
 * motion node and a reference to the profile that owns it.
 */
namespace BelneVel.Atoms.Actions
{
    using Syritia.ObjectStore.DomainObjects;
    using BelneVel.Atoms.Path;
    using System.ComponentModel;

    public interface IProfileNode : INamedDomainObject, IDomainObject, INotifyPropertyChanged
    {
        [Persistent]
        double Distance { get; set; }
        [Persistent]
        string Expression { get; set; }
        [Association(AssociationRole.Descendent, "ProfileNodes", 1, 1)]
        IMotionNode MotionNode { get; }
        /// <summary>
        /// Back-reference to the profile whose ProfileNodes composition holds this node.
        /// </summary>
        [Composition(CompositionRole.Composite)]
        IParameterProfile ParameterProfile { get; }
    }
}
