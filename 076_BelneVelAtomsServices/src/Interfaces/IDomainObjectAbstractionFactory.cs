/*
 * Factory with no arguments that returns an IDomainObjectAbstraction.
 */
namespace BelneVel.AtomsServices.Interfaces
{
    using System.Windows.Forms;

    using BelneVel.Atoms;
    using BelneVel.AtomsServices.DomainObjectAbstraction;

    public interface IDomainObjectAbstractionFactory
    {
        #region methods

        IDomainObjectAbstraction GetDomainObjectAbstraction();

        #endregion
    }
}
