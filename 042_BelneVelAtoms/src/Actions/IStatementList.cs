/*
 * Declares an owned list of statements. Lock statements and synchronised path statements each own
 * one, which lets statements nest inside statements.
 */
namespace BelneVel.Atoms.Actions
{
    using Syritia.ObjectStore.DomainObjects;
    using System.ComponentModel;
    using System.Drawing.Design;

    public interface IStatementList : INamedDomainObject, IDomainObject, INotifyPropertyChanged
    {
        [Composition, Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        IDomainObjectList<IStatement> Statements { get; }
    }
}
