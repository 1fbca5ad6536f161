/*
 * Parameters for an axis workspace range: negative and positive limits, and the workspace number
 * they belong to.
 */
using BelneVel.Atoms;
using BelneVel.AtomsServices.Interfaces;

namespace BelneVel.MadaConfiguration.Interfaces
{
    public interface IAxisWorkspaceRange : IParameters
    {
        #region Properties

        IProperty<double> Negative { get; }
        IProperty<double> Positive { get; }
        IProperty<int> WorkspaceNumber { get; }

        #endregion
    }
}
